// Stand-in for reportmaker.jar: `java -jar reportmaker.jar PATH DATE NUMBER HIGH LOW RATIO RESULT LIACT PNG`
// writes PATH.html, a page showing each field and the graph image, which it keeps as PATH.png.
// A `\` in a path is read as a separator.
import java.nio.charset.StandardCharsets;
import java.nio.file.Files;
import java.nio.file.Path;
import java.nio.file.Paths;
import java.nio.file.StandardCopyOption;

public class ReportMaker {
    public static void main(String[] args) throws Exception {
        String[] names = {"날짜", "변압기번호", "고압측 전압", "저압측 전압", "변압비", "결과", "LIACT"};
        Path report = Paths.get(args[0].replace('\\', '/'));
        Path image = Paths.get(report + ".png");
        Files.copy(Paths.get(args[8].replace('\\', '/')), image, StandardCopyOption.REPLACE_EXISTING);

        StringBuilder html = new StringBuilder("<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>변압기 시험 성적서</title></head>\n<body><h1>변압기 시험 성적서</h1>\n<table>\n");
        for (int i = 0; i < names.length; i++) {
            html.append("<tr><th>").append(names[i]).append("</th><td>").append(escape(args[i + 1])).append("</td></tr>\n");
        }
        html.append("</table>\n<img src=\"").append(escape(image.getFileName().toString())).append("\">\n</body></html>\n");
        Files.write(Paths.get(report + ".html"), html.toString().getBytes(StandardCharsets.UTF_8));
    }

    static String escape(String s) {
        return s.replace("&", "&amp;").replace("<", "&lt;").replace(">", "&gt;").replace("\"", "&quot;");
    }
}
